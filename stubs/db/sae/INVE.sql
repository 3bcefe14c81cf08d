-- SAE stand-in: the inventory (products). CVE_PROV and CVE_PROVCAT are the product's supplier and supplier category.
CREATE TABLE INVE (
    CVE_ART     varchar(20) PRIMARY KEY,
    DESCR       varchar(40),
    LIN_PROD    varchar(5),
    UNI_MED     varchar(10),
    UNI_EMP     real,
    TIPO_ELE    varchar(1) NOT NULL DEFAULT 'P',
    CVE_ESQIMPU int NOT NULL DEFAULT 1,
    COSTO_PROM  real NOT NULL DEFAULT 0,
    ULT_COSTO   real NOT NULL DEFAULT 0,
    EXIST       real NOT NULL DEFAULT 0,
    CVE_PROV    varchar(10),
    CVE_PROVCAT varchar(10),
    STATUS      varchar(1) NOT NULL DEFAULT 'A'
);
