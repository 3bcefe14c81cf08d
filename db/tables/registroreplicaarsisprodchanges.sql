-- The Arsis product changes already applied here.
CREATE TABLE registroreplicaarsisprodchanges (
    idtempprodchanges int PRIMARY KEY,
    procesado         int NOT NULL,
    fecha             timestamp NOT NULL
);
