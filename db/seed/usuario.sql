-- The first user, with every module; its password is given in the README.
INSERT INTO usuario (name, password, nombre, puesto, modulos)
SELECT 'sistemas', crypt('sistemas', gen_salt('bf')), 'Sistemas', 'Administrador', string_agg(id::text, ',' ORDER BY id) FROM modulo;
