CREATE TABLE configuracionmultialmacen (
    almacendefault        int NOT NULL,
    replicacionautomatica int NOT NULL,
    multialmacenactivado  int NOT NULL,
    essucursal            boolean NOT NULL
);
