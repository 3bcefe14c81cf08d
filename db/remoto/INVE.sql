-- The linked server's and branches' products.
CREATE TABLE INVE (CVE_ART varchar(16), DESCR varchar(40), LIN_PROD varchar(5), CVE_PROV varchar(10), CVE_PROVCAT varchar(10),
                   EXIST numeric(18,4) NOT NULL DEFAULT 0);
