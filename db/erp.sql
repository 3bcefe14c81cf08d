-- The ERP's own tables. Column names are the entities' member names.
CREATE EXTENSION IF NOT EXISTS pgcrypto;

CREATE TABLE usuario (
    id              serial PRIMARY KEY,
    name            varchar(50) NOT NULL UNIQUE,
    password        varchar(100) NOT NULL,
    nombre          varchar(100),
    apellidopaterno varchar(100),
    apellidomaterno varchar(100),
    puesto          varchar(100),
    modulos         varchar(500),
    estatus         varchar(20) NOT NULL DEFAULT 'ACTIVO'
);

CREATE TABLE sesion (
    id        serial PRIMARY KEY,
    idusuario int NOT NULL REFERENCES usuario(id),
    inicio    timestamp NOT NULL
);

-- The first user; its password is given in the README.
INSERT INTO usuario (name, password, nombre, puesto, modulos)
VALUES ('sistemas', crypt('sistemas', gen_salt('bf')), 'Sistemas', 'Administrador', '');
