-- SAE stand-in: the lines of COMPO. PXR is the quantity still to be received; DOC_ANT, PAR_ANT the linked document and line.
CREATE TABLE PAR_COMPO (
    CVE_DOC     varchar(20) NOT NULL,
    NUM_PAR     int NOT NULL,
    CVE_ART     varchar(20) NOT NULL,
    CANT        real NOT NULL,
    PXR         real NOT NULL DEFAULT 0,
    COST        real,
    DESCU       real,
    IMPU1       real,
    IMPU4       real,
    TOT_PARTIDA real,
    UNI_VENTA   varchar(10),
    NUM_ALM     int,
    ESQUEMA     int,
    CVE_OBS     int,
    DOC_ANT     varchar(20),
    PAR_ANT     int,
    PRIMARY KEY (CVE_DOC, NUM_PAR)
);
