CREATE TABLE datosempresa (
    nombre           varchar(200),
    rfc              varchar(20),
    domicilio        varchar(300),
    telefono         varchar(30),
    rutalogoempresa  varchar(500),
    rutalogosucursal varchar(500),
    rutareportes     varchar(500)
);
