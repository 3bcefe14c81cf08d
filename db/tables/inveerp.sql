-- The ERP's copy of the SAE inventory.
CREATE TABLE inveerp (
    cve_art  varchar(16) PRIMARY KEY,
    descr    varchar(40),
    lin_prod varchar(5),
    uni_med  varchar(10)
);
