-- SAE stand-in: the stock movements (SIGNO 1 in, -1 out) with the document that made them.
CREATE TABLE MINVE (
    NUM_MOV    serial PRIMARY KEY,
    CVE_ART    varchar(20) NOT NULL,
    ALMACEN    int NOT NULL,
    CVE_CPTO   int NOT NULL,
    REFER      varchar(20),
    CANT       real NOT NULL,
    SIGNO      int NOT NULL,
    COSTO      real,
    FECHA_DOCU timestamp NOT NULL DEFAULT now()
);
