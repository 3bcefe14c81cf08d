-- SAE stand-in: the inventory (one row a product).
CREATE TABLE INVE (
    CVE_ART varchar(16) PRIMARY KEY,
    DESCR varchar(40),
    LIN_PROD varchar(5),
    CTRL_ALM varchar(10),
    TIEM_SURT int,
    UNI_MED varchar(10),
    UNI_ALT varchar(10),
    FAC_CONV real,
    UNI_EMP real,
    TIPO_ELE char(1),
    CVE_ESQIMPU int,
    CVE_PRODSERV varchar(9),
    TIP_COSTEO char(1),
    CUENT_CONT varchar(28),
    CVE_PROV varchar(10),
    CATEGORIA varchar(10),
    EXIST double precision DEFAULT 0,
    ULT_COSTO double precision,
    COSTO_PROM double precision
);
