CREATE TABLE usuario (
    id              serial PRIMARY KEY,
    name            varchar(50) NOT NULL UNIQUE,
    password        varchar(100) NOT NULL,
    nombre          varchar(100) NOT NULL DEFAULT '',
    apellidopaterno varchar(100) NOT NULL DEFAULT '',
    apellidomaterno varchar(100) NOT NULL DEFAULT '',
    puesto          varchar(100),
    modulos         varchar(500),
    estatus         varchar(20) NOT NULL DEFAULT 'ACTIVO'
);
