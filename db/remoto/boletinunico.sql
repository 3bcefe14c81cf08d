-- The bulletins on the central (linked) server, which the branches download.
CREATE TABLE boletinunico (
    id               serial PRIMARY KEY,
    folio            int NOT NULL UNIQUE,
    fecha            timestamp NOT NULL,
    numerosucursales varchar(100)
);
