CREATE TABLE sesion (
    id        serial PRIMARY KEY,
    idusuario int NOT NULL,
    inicio    timestamp NOT NULL
);
