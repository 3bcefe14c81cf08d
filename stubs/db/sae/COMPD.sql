-- SAE stand-in: purchase returns, with their totals.
CREATE TABLE COMPD (
    CVE_DOC   varchar(20) PRIMARY KEY,
    CVE_CLPV  varchar(10) NOT NULL,
    FECHA_DOC timestamp NOT NULL DEFAULT now(),
    ESTATUS   varchar(10) NOT NULL DEFAULT 'ORIGINAL',
    SU_REFER  varchar(20),
    ENTREGA   varchar(100),
    NUM_ALMA  int,
    ESQUEMA   int,
    CAN_TOT   real,
    DES_TOT   real,
    IMP_TOT1  real,
    IMP_TOT4  real,
    IMPORTE   real,
    CVE_OBS   int
);
