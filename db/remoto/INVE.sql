-- The linked server's stock of each product.
CREATE TABLE inve (
    cve_art varchar(20) PRIMARY KEY,
    exist   numeric(18,4) NOT NULL DEFAULT 0
);
