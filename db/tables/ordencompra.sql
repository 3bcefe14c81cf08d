CREATE TABLE ordencompra (
    folio int PRIMARY KEY,
    claveproveedor varchar(10),
    fecha timestamp DEFAULT now(),
    numeroalmacen int,
    descuento real,
    folioobservacion int,
    usuario varchar(50)
);
