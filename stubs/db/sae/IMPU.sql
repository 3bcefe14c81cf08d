-- SAE stand-in: tax schemes.
CREATE TABLE impu (
    clave       varchar(10) PRIMARY KEY,
    descripcion varchar(100),
    iva         numeric(8,2) NOT NULL DEFAULT 0,
    ieps        numeric(8,2) NOT NULL DEFAULT 0
);
INSERT INTO impu VALUES ('1', 'IVA 16%', 16, 0), ('2', 'Tasa 0%', 0, 0), ('3', 'IVA 16% + IEPS 8%', 16, 8);
