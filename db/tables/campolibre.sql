CREATE TABLE campolibre (
    folio         int PRIMARY KEY,
    refproveedor  varchar(50),
    entrega       varchar(100)
);
