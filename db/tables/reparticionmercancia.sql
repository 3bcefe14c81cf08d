-- Distributions of goods to the branches (folio RM-<id>; estatus E issued, C cancelled).
CREATE TABLE reparticionmercancia (
    id               serial PRIMARY KEY,
    folio            varchar(20),
    estatus          varchar(1) NOT NULL,
    fechaelaboracion timestamp NOT NULL,
    fechacancelacion timestamp,
    observaciones    text,
    proveedor        varchar(10)
);
