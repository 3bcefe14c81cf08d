-- SAE stand-in: the suppliers.
CREATE TABLE PROV (
    CLAVE  varchar(10) PRIMARY KEY,
    NOMBRE varchar(254)
);
