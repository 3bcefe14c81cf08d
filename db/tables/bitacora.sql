CREATE TABLE bitacora (
    claveprincipal varchar(30),
    descripcion    varchar(200),
    usuario        varchar(50),
    fecha          timestamp NOT NULL
);
