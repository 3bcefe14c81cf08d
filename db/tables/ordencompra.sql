CREATE TABLE ordencompra (
    folio          int PRIMARY KEY,
    claveproveedor varchar(10),
    fecha          timestamp
);
