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
    uni_emp numeric(18,4) DEFAULT 1,
    tipo_ele varchar(1) DEFAULT 'P',
    cve_esqimpu int DEFAULT 1,
    CVE_PRODSERV varchar(9),
    TIP_COSTEO char(1),
    CUENT_CONT varchar(28),
    CVE_PROV varchar(10),
    EXIST double precision DEFAULT 0,
    ult_costo numeric(18,4) DEFAULT 0,
    costo_prom numeric(18,4) DEFAULT 0,
    cve_provcat varchar(10),
    STATUS varchar(1) NOT NULL DEFAULT 'A'
);
