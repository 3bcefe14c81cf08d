CREATE TABLE configuracionmultialmacen (
    replicacionautomatica int NOT NULL DEFAULT 0
);
