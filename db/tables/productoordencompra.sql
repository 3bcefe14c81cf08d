CREATE TABLE productoordencompra (
    folio            int NOT NULL,
    numeropartida    int NOT NULL,
    clave            varchar(20) NOT NULL,
    cantidad         real,
    precio           real,
    descuento1       real,
    iva              real,
    ieps             real,
    claveesquema     varchar(10),
    numeroalmacen    int,
    folioobservacion int,
    PRIMARY KEY (folio, numeropartida)
);
