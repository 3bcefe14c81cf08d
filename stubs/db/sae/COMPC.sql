CREATE TABLE COMPC (
    CVE_DOC varchar(20),
    CVE_CLPV varchar(10),
    FECHA_DOC timestamp DEFAULT now(),
    CAN_TOT double precision,
    IMP_TOT4 double precision,
    IMPORTE double precision,
    STATUS varchar(1) NOT NULL DEFAULT 'O',
    SU_REFER varchar(20),
    ENTREGA varchar(100),
    NUM_ALMA int,
    ESQUEMA int,
    DES_TOT real,
    IMP_TOT1 real,
    CVE_OBS int
);
