CREATE TABLE configuracionmultialmacen (AlmacenDefault integer, MultialmacenActivado integer);
