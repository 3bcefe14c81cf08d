CREATE TABLE registrohistorial (
    folio int NOT NULL,
    tipo varchar(20) NOT NULL,
    clave varchar(30),
    usuario varchar(50),
    fecha timestamp DEFAULT now(),
    id serial PRIMARY KEY
);
