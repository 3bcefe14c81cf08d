CREATE TABLE INVE (
    CVE_ART     varchar(16) PRIMARY KEY,
    DESCR       varchar(40),
    EXIST       double precision NOT NULL DEFAULT 0,
    COSTO_PROM  double precision,
    UNI_MED     varchar(10),
    TIPO_ELE    varchar(1),
    LIN_PROD    varchar(5),
    CVE_ESQIMPU int
);
