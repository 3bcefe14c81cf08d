CREATE TABLE configuracionmultialmacen (
    almacendefault int NOT NULL
);
