-- SAE stand-in: tax schemes, with their IVA and IEPS rates in percent.
CREATE TABLE IMPU (
    CLAVE       varchar(10) PRIMARY KEY,
    DESCRIPCION varchar(60),
    IVA         real NOT NULL DEFAULT 0,
    IEPS        real NOT NULL DEFAULT 0
);
