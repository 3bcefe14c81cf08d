CREATE TABLE BITA (CVE_BITA integer, CVE_CLIE varchar(10), USUARIO varchar(50), ACTIVIDAD varchar(60), FECHAHORA timestamp, OBSERVACIONES varchar(255));
