-- The lines of the other branches' transfers.
CREATE TABLE traspasopartida (
    id                    serial PRIMARY KEY,
    idtraspaso            int NOT NULL,
    producto              varchar(20) NOT NULL,
    descripcion           varchar(100),
    cantidad              numeric(18,4) NOT NULL,
    numeroalmacen         int NOT NULL,
    numeroalmacenapuntado int NOT NULL,
    costoporunidad        numeric(18,4) NOT NULL,
    unidadmedida          varchar(10)
);
