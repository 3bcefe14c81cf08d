-- The warehouse new sales documents take.
INSERT INTO configuracionmultialmacen (AlmacenDefault) VALUES (1);
