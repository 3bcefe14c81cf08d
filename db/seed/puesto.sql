INSERT INTO puesto (nombre) VALUES ('Administrador'), ('Gerente Cedis'), ('Gerente Sucursal'), ('Supervisor Consolidado');
