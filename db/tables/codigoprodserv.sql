CREATE TABLE codigoprodserv (
    codigo      varchar(9) PRIMARY KEY,
    descripcion varchar(200)
);
