CREATE TABLE folioordencompra (
    numerofolio int NOT NULL
);
