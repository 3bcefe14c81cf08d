-- Saved filter trees of the multi-warehouse report.
CREATE TABLE filtrofavorito (
    id               serial PRIMARY KEY,
    nombre           varchar(100) NOT NULL,
    lineas           text NOT NULL,
    proveedores      text NOT NULL,
    categorias       text NOT NULL,
    lineasindex      int NOT NULL,
    proveedoresindex int NOT NULL,
    categoriasindex  int NOT NULL
);
