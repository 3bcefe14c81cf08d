-- The settings kept in the ERP database: one row each.
INSERT INTO datosempresa (nombre) VALUES ('Comercial Ejemplo');
INSERT INTO configuracionmultialmacen VALUES (1, 0, 0, false);
INSERT INTO configuracionprovclie VALUES (true, true, NULL);
