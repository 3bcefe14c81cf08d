-- SAE stand-in: the stock of each product in each warehouse.
CREATE TABLE MULT (
    CVE_ART varchar(20) NOT NULL,
    CVE_ALM int NOT NULL,
    EXIST   real NOT NULL DEFAULT 0,
    PRIMARY KEY (CVE_ART, CVE_ALM)
);
