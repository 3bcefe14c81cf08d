-- The new products to be replicated to the inventory of each warehouse.
CREATE TABLE multiinve (
    cve_art varchar(16),
    cve_alm int,
    descr   varchar(40),
    PRIMARY KEY (cve_art, cve_alm)
);
