CREATE TABLE IMPU (
    Clave int PRIMARY KEY,
    Ieps  double precision,
    Iva   double precision
);
