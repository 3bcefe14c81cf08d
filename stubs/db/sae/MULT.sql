-- SAE stand-in: the stock of each product in each warehouse.
CREATE TABLE mult (
    cve_art varchar(20) NOT NULL,
    cve_alm int NOT NULL,
    exist   numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (cve_art, cve_alm)
);
