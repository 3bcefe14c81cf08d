CREATE TABLE PAR_COMPC (CVE_DOC varchar(20), NUM_PAR integer, CVE_ART varchar(16), CANT double precision, COST double precision, TOT_PARTIDA double precision);
