-- SAE stand-in: the products of each warehouse.
CREATE TABLE MULT (
    CVE_ART varchar(16),
    CVE_ALM int,
    EXIST double precision NOT NULL DEFAULT 0,
    PRIMARY KEY (CVE_ART, CVE_ALM)
);
