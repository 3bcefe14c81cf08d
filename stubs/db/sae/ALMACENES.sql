-- SAE stand-in: the warehouses.
CREATE TABLE ALMACENES (
    CVE_ALM int PRIMARY KEY,
    DESCR   varchar(40)
);
INSERT INTO ALMACENES (CVE_ALM, DESCR) VALUES (1, 'Almacén general');
