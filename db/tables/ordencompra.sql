CREATE TABLE ordencompra (
    folio            int PRIMARY KEY,
    claveproveedor   varchar(10) NOT NULL,
    numeroalmacen    int,
    descuento        real,
    folioobservacion int,
    usuario          varchar(50),
    fecha            timestamp NOT NULL DEFAULT now()
);
