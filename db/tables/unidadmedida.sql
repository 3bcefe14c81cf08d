CREATE TABLE unidadmedida (
    id          serial PRIMARY KEY,
    clave       varchar(10) NOT NULL,
    descripcion varchar(50)
);
