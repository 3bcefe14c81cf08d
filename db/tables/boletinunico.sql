-- Price bulletins (BUP), made here or received from the central server.
CREATE TABLE boletinunico (
    id               serial PRIMARY KEY,
    folio            int NOT NULL UNIQUE,
    fecha            timestamp NOT NULL,
    numerosucursales varchar(100)
);
