CREATE TABLE configuracionprovclie (
    proveedorautomatico boolean NOT NULL,
    clienteautomatico   boolean NOT NULL,
    emailavisos         varchar(200)
);
