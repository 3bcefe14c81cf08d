CREATE TABLE MINVE (
    NUM_MOV integer,
    CVE_ART varchar(16),
    ALMACEN integer,
    CVE_CPTO integer,
    FECHA_DOCU timestamp DEFAULT now(),
    TIPO_DOC varchar(1),
    REFER varchar(20),
    CLAVE_CLPV varchar(10),
    CANT double precision,
    COSTO double precision,
    PRECIO double precision,
    SIGNO integer,
    EXISTENCIA double precision,
    VEND varchar(5)
);
