-- The lines of the distributions.
CREATE TABLE reparticionmercanciaproducto (
    id                   serial PRIMARY KEY,
    idreparticion        int NOT NULL,
    producto             varchar(20) NOT NULL,
    descripcion          varchar(100),
    ultimocostoporunidad numeric(18,4) NOT NULL,
    unidadempaque        numeric(18,4) NOT NULL,
    lineaproducto        varchar(10),
    proveedor1           varchar(10),
    proveedor2           varchar(10),
    cantidadcm           numeric(18,4) NOT NULL,
    cantidadcb           numeric(18,4) NOT NULL,
    cantidadfm           numeric(18,4) NOT NULL
);
