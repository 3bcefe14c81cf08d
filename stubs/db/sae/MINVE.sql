CREATE TABLE MINVE (
    CVE_ART    varchar(16),
    ALMACEN    int,
    CVE_CPTO   int,
    FECHA_DOCU timestamp,
    TIPO_DOC   varchar(1),
    REFER      varchar(20),
    CLAVE_CLPV varchar(10),
    VEND       varchar(5),
    CANT       double precision,
    COSTO      double precision,
    PRECIO     double precision,
    SIGNO      int
);
