-- SAE stand-in: suppliers.
CREATE TABLE PROV (
    CLAVE     varchar(10) PRIMARY KEY,
    STATUS    varchar(1) NOT NULL DEFAULT 'A',
    NOMBRE    varchar(254),
    CALLE     varchar(80),
    LOCALIDAD varchar(50)
);
