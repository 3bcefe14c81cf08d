CREATE TABLE MULT (CVE_ART varchar(16), CVE_ALM integer, EXIST double precision);
