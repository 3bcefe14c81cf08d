CREATE TABLE FACTC (
    CVE_DOC   varchar(20) PRIMARY KEY,
    CVE_CLPV  varchar(10),
    CVE_VEND  varchar(5),
    STATUS    varchar(1),
    FECHA_DOC timestamp,
    CAN_TOT   double precision,
    DES_TOT   double precision,
    IMP_TOT1  double precision,
    IMP_TOT4  double precision,
    IMPORTE   double precision,
    NUM_ALMA  int,
    OBS       varchar(255)
);
