CREATE TABLE registrohistorialinve (CVE_ART varchar(16), ExistenciaAnterior double precision, ExistenciaNueva double precision, Referencia varchar(20), Usuario varchar(50), Fecha timestamp);
