CREATE TABLE registrohistorialminve (NUM_MOV integer, CVE_ART varchar(16), CANT double precision, Referencia varchar(20), Usuario varchar(50), Fecha timestamp);
