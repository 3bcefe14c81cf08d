CREATE TABLE VEND (
    CVE_VEND varchar(5) PRIMARY KEY,
    NOMBRE   varchar(60)
);
