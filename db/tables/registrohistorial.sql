CREATE TABLE registrohistorial (
    id      serial PRIMARY KEY,
    folio   int NOT NULL,
    tipo    varchar(30) NOT NULL,
    usuario varchar(50),
    fecha   timestamp NOT NULL DEFAULT now()
);
