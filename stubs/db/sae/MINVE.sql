-- SAE stand-in: inventory movements (kardex). cve_cpto is the movement concept (58 transfer out, 7 transfer in);
-- signo is -1 for a movement that lowers the stock and 1 for one that raises it; existencia is the warehouse's
-- stock after the movement.
CREATE TABLE minve (
    num_mov    serial PRIMARY KEY,
    cve_art    varchar(20) NOT NULL,
    almacen    int NOT NULL,
    cve_cpto   int NOT NULL,
    fecha_docu timestamp NOT NULL,
    refer      varchar(20) NOT NULL,
    cant       numeric(18,4) NOT NULL,
    costo      numeric(18,4) NOT NULL,
    signo      int NOT NULL,
    existencia numeric(18,4) NOT NULL
);
