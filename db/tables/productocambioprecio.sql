-- The products of each price change, with the values they were given.
CREATE TABLE productocambioprecio (
    folio            int NOT NULL,
    clave            varchar(16) NOT NULL,
    descripcion      varchar(40),
    lineaproduccion  varchar(5),
    unidadmedida     varchar(10),
    unidadalta       varchar(10),
    claveesquemaimpu int,
    clvprov          varchar(10),
    clvcatprov       varchar(10),
    cve_prodserv     varchar(9),
    precio1          real
);
