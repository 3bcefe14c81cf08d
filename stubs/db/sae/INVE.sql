-- SAE stand-in: products, their total stock, costs, tax scheme and suppliers.
CREATE TABLE inve (
    cve_art     varchar(20) PRIMARY KEY,
    descr       varchar(100),
    lin_prod    varchar(10),
    uni_med     varchar(10),
    uni_emp     numeric(18,4) NOT NULL DEFAULT 1,
    tipo_ele    varchar(1) NOT NULL DEFAULT 'P',
    costo_prom  numeric(18,4) NOT NULL DEFAULT 0,
    ult_costo   numeric(18,4) NOT NULL DEFAULT 0,
    cve_esqimpu int NOT NULL DEFAULT 1,
    exist       numeric(18,4) NOT NULL DEFAULT 0,
    cve_prov    varchar(10),
    cve_provcat varchar(10)
);
