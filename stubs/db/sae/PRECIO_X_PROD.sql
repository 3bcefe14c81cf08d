-- SAE stand-in: the sale prices of each product by price list (1 = public price).
CREATE TABLE PRECIO_X_PROD (
    CVE_ART    varchar(20) NOT NULL,
    CVE_PRECIO int NOT NULL,
    PRECIO     real NOT NULL,
    PRIMARY KEY (CVE_ART, CVE_PRECIO)
);
