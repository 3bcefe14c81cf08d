CREATE TABLE PRECIO_X_PROD (CVE_ART varchar(16), CVE_PRECIO integer, PRECIO double precision);
