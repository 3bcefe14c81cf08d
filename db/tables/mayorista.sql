-- The wholesalers and how to read their price files (Model.Entities.Mayorista).
CREATE TABLE mayorista (
    Id            integer PRIMARY KEY,
    Nombre        text,
    ColumnaClave  integer,
    ColumnaPrecio integer
);
