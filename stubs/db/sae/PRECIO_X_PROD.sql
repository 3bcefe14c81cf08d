CREATE TABLE PRECIO_X_PROD (
    CVE_ART    varchar(16),
    CVE_PRECIO int,
    PRECIO     double precision,
    PRIMARY KEY (CVE_ART, CVE_PRECIO)
);
