-- SAE stand-in: the prices of each product by price list (1 is the public price).
CREATE TABLE precio_x_prod (
    cve_art    varchar(20) NOT NULL,
    cve_precio int NOT NULL,
    precio     numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (cve_art, cve_precio)
);
