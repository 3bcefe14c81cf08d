CREATE TABLE folioobservacion (
    numerofolio int NOT NULL
);
