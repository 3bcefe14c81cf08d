CREATE TABLE CLIE (CLAVE varchar(10), NOMBRE varchar(120), RFC varchar(15));
