CREATE TABLE FACTR (
    CVE_DOC varchar(20),
    CVE_CLPV varchar(10),
    STATUS varchar(1),
    FECHA_DOC timestamp,
    CAN_TOT double precision,
    IMP_TOT4 double precision,
    IMPORTE double precision,
    DAT_MOSTR integer,
    NUM_ALMA integer,
    CVE_VEND varchar(5),
    DES_TOT double precision,
    IMP_TOT1 double precision,
    OBS varchar(255)
);
