CREATE TABLE historialremisiones (Fecha date, CVE_DOC varchar(20), Usuario varchar(50), FechaRegistro timestamp);
