-- SAE stand-in: warehouses.
CREATE TABLE almacenes (
    cve_alm int PRIMARY KEY,
    descr   varchar(40)
);
INSERT INTO almacenes VALUES (1, 'CEDIS'), (2, 'SUCURSAL 2'), (3, 'SUCURSAL 3');
