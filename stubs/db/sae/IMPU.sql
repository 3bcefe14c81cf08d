CREATE TABLE IMPU (Clave varchar(10), Descripcion varchar(60), Iva double precision, Ieps double precision);
