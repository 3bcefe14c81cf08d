CREATE TABLE configuracionmultialmacen (
    AlmacenDefault int NOT NULL
);
