-- Inventory transfers of this branch: outgoing (numero 58) and incoming (numero 7); uuid links the pair.
CREATE TABLE traspaso (
    id                   serial PRIMARY KEY,
    tipodocumento        varchar(10) NOT NULL,
    tipo                 varchar(30),
    numero               int NOT NULL,
    descripcion          varchar(50),
    numeroalmacen        int NOT NULL,
    numeroalmacendestino int NOT NULL,
    foliodocumento       varchar(20) NOT NULL,
    sucursal             varchar(20),
    observaciones        text,
    fecha                timestamp NOT NULL,
    estatus              varchar(1) NOT NULL,
    uuid                 varchar(40) NOT NULL
);
