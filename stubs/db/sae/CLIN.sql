-- SAE stand-in: the product lines.
CREATE TABLE CLIN (
    CVE_LIN varchar(5) PRIMARY KEY
);
