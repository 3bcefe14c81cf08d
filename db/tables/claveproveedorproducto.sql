-- The supplier and supplier category of each product.
CREATE TABLE claveproveedorproducto (
    clave      varchar(16) PRIMARY KEY,
    proveedor1 varchar(10),
    categoria  varchar(10)
);
