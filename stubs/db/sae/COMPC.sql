CREATE TABLE COMPC (CVE_DOC varchar(20), CVE_CLPV varchar(10), FECHA_DOC timestamp, CAN_TOT double precision, IMP_TOT4 double precision, IMPORTE double precision);
