CREATE TABLE MINVE (SUCURSAL varchar(10), CVE_ART varchar(16), FECHA_DOCU timestamp, CANT double precision, COSTO double precision, PRECIO double precision, SIGNO integer);
