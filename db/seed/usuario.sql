-- The first user; its password is given in the README.
INSERT INTO usuario (name, password, nombre, puesto, modulos)
VALUES ('sistemas', crypt('sistemas', gen_salt('bf')), 'Sistemas', 'Administrador', '');
