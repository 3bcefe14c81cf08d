CREATE TABLE productoordencompra (
    folio    int NOT NULL,
    clave    varchar(16) NOT NULL,
    cantidad real,
    precio   real
);
