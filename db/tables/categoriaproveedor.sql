CREATE TABLE categoriaproveedor (
    clave       varchar(10) PRIMARY KEY,
    descripcion varchar(60)
);
