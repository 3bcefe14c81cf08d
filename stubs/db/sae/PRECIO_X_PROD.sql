-- SAE stand-in: the prices of each product (CVE_PRECIO 1 is the public price).
CREATE TABLE PRECIO_X_PROD (
    CVE_ART varchar(16),
    CVE_PRECIO int,
    precio numeric(18,4) DEFAULT 0,
    PRIMARY KEY (CVE_ART, CVE_PRECIO)
);
