-- The products of the central server's bulletins.
CREATE TABLE boletinunicoproducto (
    id               serial PRIMARY KEY,
    idboletin        int NOT NULL,
    cve_art          varchar(20) NOT NULL,
    descr            varchar(100),
    fechainicio      timestamp NOT NULL,
    fechafin         timestamp NOT NULL,
    preciaso         numeric(18,4) NOT NULL,
    precionormal     numeric(18,4) NOT NULL,
    aplicasucursal16 boolean NOT NULL,
    aplicasucursal23 boolean NOT NULL,
    aplicasucursal26 boolean NOT NULL
);
