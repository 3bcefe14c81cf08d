CREATE TABLE PAR_COMPC (
    CVE_DOC varchar(20),
    NUM_PAR integer,
    CVE_ART varchar(16),
    CANT double precision,
    COST double precision,
    TOT_PARTIDA double precision,
    PXR real NOT NULL DEFAULT 0,
    DESCU real,
    IMPU1 real,
    IMPU4 real,
    UNI_VENTA varchar(10),
    NUM_ALM int,
    ESQUEMA int,
    CVE_OBS int,
    DOC_ANT varchar(20),
    PAR_ANT int,
    PRIMARY KEY (CVE_DOC, NUM_PAR)
);
