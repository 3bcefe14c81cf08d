CREATE TABLE productoordencompra (
    folio int NOT NULL,
    clave varchar(16) NOT NULL,
    cantidad real,
    precio real,
    numeropartida int NOT NULL,
    descuento1 real,
    iva real,
    ieps real,
    claveesquema varchar(10),
    numeroalmacen int,
    folioobservacion int,
    PRIMARY KEY (folio, numeropartida)
);
