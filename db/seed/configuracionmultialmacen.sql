-- The warehouse of this installation.
INSERT INTO configuracionmultialmacen (almacendefault) VALUES (1);
