-- SAE stand-in: the warehouses.
CREATE TABLE ALMACENES (
    CVE_ALM int PRIMARY KEY,
    DESCR   varchar(40)
);
